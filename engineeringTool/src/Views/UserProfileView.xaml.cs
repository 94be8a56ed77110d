using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for UserProfileView.xaml
    /// </summary>
    public partial class UserProfileView : CustomWindow
    {
        private UserService userService = UserService.GetInstance();

        /// <summary>
        /// BindUserDetails is async void, so the constructor returns and the window shows before
        /// the server reply arrives.
        /// </summary>
        public UserProfileView()
        {
            InitializeComponent();
            BindUserDetails();
        }

        private void BtnClose_click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        // Binding user details from the server
        private async void BindUserDetails()
        {
            try
            {
                // Get user details
                LoginUserRootObject userDetailObject = await userService.GetUserFromServer();

                if (userDetailObject != null)
                {
                    // The server object becomes the DataContext for the XAML bindings.
                    this.DataContext = userDetailObject;

                    string name = Utilities.GetUserName(userDetailObject.name);

                    // Get logo for the user
                    string userLogo = Utilities.GetBase64BitStrringFromString(UserDetail.GetUserLogo());

                    // Convert the base 64 string into bit data
                    byte[] binaryData = Convert.FromBase64String(userLogo);

                    // Load the logo in the UI
                    BindImage(binaryData, string.Empty);
                }
                else
                {
                    // Convert the base 64 string into bit data
                    byte[] binaryData = Convert.FromBase64String(Utilities.Blank64BitsImage());

                    // Load the logo in the UI
                    BindImage(binaryData, string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Convert the base 64 string into bit data
                byte[] binaryData = Convert.FromBase64String(Utilities.Blank64BitsImage());

                // Load the logo in the UI
                BindImage(binaryData, string.Empty);

                LoggingService.Error(ex);
            }
        }

        // Binding the image
        public void BindImage(byte[] binaryData, string name)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new System.IO.MemoryStream(binaryData);
            image.EndInit();

            imageBrush.ImageSource = image;
            nameUpImages.Text = name;
        }
    }
}
