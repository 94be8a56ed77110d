/*
 * A window that shows the current user's company profile, loaded when the window is constructed.
 * BindCompanyDetails awaits GetCompanyDetails, binds the result as DataContext, fills the contact
 * number and draws the logo through BindImage. If any step throws, it draws a blank image with the
 * company initials, when known. GetCompanyDetails runs on a worker thread: when online it fetches
 * from the server and stores the JSON locally on SUCCESS, then always reads the stored row back.
 * Busy messages are routed through the dispatcher.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for CompanyProfile.xaml
    /// </summary>
    public partial class CompanyProfileView :  CustomWindow
    {

        /// <summary>
        /// Null until GetCompanyDetails returns, and still null if nothing was found.
        /// </summary>
        CompanyRootObject company;
        public CompanyProfileView()
        {
            InitializeComponent();
            BindCompanyDetails();
        }

        /// <summary>
        /// Any exception is caught here, because an async void method has no caller to observe it.
        /// </summary>
        private async void BindCompanyDetails()
        {
            busyIndicators.IsBusy = true;

            string companyLogo = string.Empty;
            string name = string.Empty;
            string defaultImageData = string.Empty;
            byte[] binaryData;
            try
            {
                SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.GetttingCompanyDetailString);
                company = await GetCompanyDetails(UserDetail.GetUserId(), UserDetail.GetUserToken());
                this.DataContext = company;
                // A null company throws here, which leads to the fallback image in the catch.
                txtContactNo.Text = company.company.address.countryCode.ToString() + " " + company.company.address.phone.ToString();

                // Initials are shown only when there is no logo. When a logo exists the overlay
                // text is empty.
                name = company.company.logo.ToString().Trim().Length > 0 ? string.Empty : Utilities.FirstLetterOfEachString(company.company.name);
                companyLogo = Utilities.GetBase64BitStrringFromString(company.company.logo);
                defaultImageData = Utilities.Blank64BitsImage();
                // Invalid base64 throws FormatException, which switches to the blank-image
                // fallback.
                binaryData = System.Convert.FromBase64String(companyLogo);
                BindImage(binaryData, name);
            }
            catch (Exception)
            {
                // Empty when the exception happened before the blank image was fetched above.
                if (string.IsNullOrEmpty(defaultImageData))
                {
                    defaultImageData = Utilities.Blank64BitsImage();
                }
                binaryData = System.Convert.FromBase64String(defaultImageData);
                BindImage(binaryData, company?.company != null ? Utilities.FirstLetterOfEachString(company.company.name) : string.Empty);
            }
            busyIndicators.IsBusy = false;
        }

        private void BtnClose_click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public void BindImage(byte[] binaryData, string name)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            // The stream must be assigned between BeginInit and EndInit. EndInit decodes it.
            bitmap.StreamSource = new MemoryStream(binaryData);
            bitmap.EndInit();
            imageBrush.ImageSource = bitmap;
            nameUpImages.Text = name;
        }

        public Task<CompanyRootObject> GetCompanyDetails(string userId, string accessToken)
        {
            return Task.Run(() =>
            {
                CompanyRootObject companyObj = null;
                // The JSON stored locally has HTML-sensitive characters escaped.
                var options = new JsonSerializerSettings()
                {
                    StringEscapeHandling = StringEscapeHandling.EscapeHtml
                };

                try
                {
                    if (Utilities.CheckInternetConnectivity())
                    {
                        //Get company details from server and save on DB
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.GetttingCompanyDetailFromServerString);
                        companyObj = CompanyLayer.GetCompanyDetailFromServerByUserId(userId.ToString(), accessToken);
                        if (companyObj != null)
                        {
                            if (companyObj.responseHeader.status == NormalStatus.SUCCESS.ToString())
                            {
                                // Only a response whose status equals NormalStatus.SUCCESS is
                                // saved.
                                int save = CompanyLayer.SaveCompanyDetail(userId, JsonConvert.SerializeObject(companyObj, options), Utilities.GetCurrentDataTimeMilisecond());
                            }
                        }
                    }
                    // Runs online and offline. A stored row replaces the server object, so the
                    // view always shows the locally saved copy when one exists.
                    DataTable table = CompanyLayer.ReadCompanyDetail(userId);
                    if (table.Rows.Count > 0)
                    {
                        companyObj = JsonConvert.DeserializeObject<CompanyRootObject>(table.Rows[0][CompanyDetailTable.COMPANYDETAILS.ToString()].ToString());
                    }
                }
                catch (Exception e1)
                {
                    // On an error, the object obtained so far is returned, which may be null.
                    EtLogs.WriteLine(FixStrings.TraceErrorString + e1.Message.ToString());
                }
                return companyObj;
            });
        }

        #region other methods
        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                // Invoked through the dispatcher because it is also called from the Task.Run
                // worker in GetCompanyDetails.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    busyMessageBox.Text = busyMessage;
                }));
            }
            catch (Exception ee)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ee.Message.ToString());
            }
        }
        #endregion other methods

    }
}
