/*
 * Shows one physical device's user name, login and edge URLs, mapping data and service state in
 * read-only labels, filled once when the window is built. The cancel button closes the window.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using System.Windows;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for DeviceInfoView.xaml
    /// </summary>
    public partial class DeviceInfoView : CustomWindow
    {
        public DeviceInfoView(IpToolPhysicalDevice deviceDetails)
        {
            InitializeComponent();
            // The labels exist only after InitializeComponent has run, so filling must come after
            // it.
            GetInformations(deviceDetails);

        }

        /// <summary>
        /// this mehtod actually fills UI elements
        /// </summary>
        /// <param name="deviceDetails"></param>
        private void GetInformations(IpToolPhysicalDevice deviceDetails)
        {
            LabelUserId.Text = deviceDetails.userName;
            LabelLoginUrl.Text = deviceDetails.baseUrlForLogin;
            LabelEdgeUrl.Text = deviceDetails.baseUrlForEdge;
            // Null and empty mapping data both show the not-available message rather than a blank
            // label.
            LabelMappingTime.Text = deviceDetails.mappingData != null ? deviceDetails.mappingData.Length > 0 ? deviceDetails.mappingData : UserMessages.MappingIsNotAvailableYetString : UserMessages.MappingIsNotAvailableYetString;
            // A service value of 0 shows the stop text, and any other value, such as 1 or -1,
            // shows the start text.
            LabelServices.Text = deviceDetails.service == 0 ? FixStrings.StopString : FixStrings.StartString;
        }

        /// <summary>
        /// this method closes current window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
