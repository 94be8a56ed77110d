/*
 * Static helpers that adjust the main EngineeringToolView's panes, tree collections, property
 * grid, login badge and title as the session moves through start-up, site selection, dashboard and
 * logout. Most methods push their work onto the WPF UI thread through
 * Application.Current.Dispatcher.Invoke. That call is synchronous, so a background caller blocks
 * until the change has been applied. User name, logo, site name and site type are read from the
 * static UserDetail holder, so SetUserImage, SetEngineeringToolTitleDescription and DashboardView
 * show whatever UserDetail holds at the moment they run.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Views;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace engineeringTool.BusinessL
{
    public class UIControllerOption
    {
        /// <summary>
        /// Start-up layout: only the BACnet device pane and the properties grid are shown, and the
        /// view's loginDetails field is cleared to null.
        /// </summary>
        public static void SetControllerOnApplicationStart(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                engineeringToolView.LayoutAnchorableBACnetDevices.IsVisible = true;
                engineeringToolView.LayoutAnchorableMelvobexCategoryView.IsVisible = false;
                engineeringToolView.LayoutAnchorableMivonoCategoryView.IsVisible = false;
                engineeringToolView.propertiesGrid.IsVisible = true;
                engineeringToolView.loginDetails = null;
            }));
        }

        /// <summary>
        /// Each of the three mapping flags on the response drives one pane's visibility on its own.
        /// For example, isBacnetMapping true with the other two false leaves only the BACnet pane
        /// visible. The properties grid is not touched here.
        /// </summary>
        public static void SetControllerAfterSiteSelection(WindowResponse wResponse, EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (wResponse.isBacnetMapping)
                {
                    engineeringToolView.LayoutAnchorableBACnetDevices.IsVisible = true;
                }
                else
                {
                    engineeringToolView.LayoutAnchorableBACnetDevices.IsVisible = false;
                }

                if (wResponse.isMelvobexMapping)
                {
                    engineeringToolView.LayoutAnchorableMelvobexCategoryView.IsVisible = true;
                }
                else
                {
                    engineeringToolView.LayoutAnchorableMelvobexCategoryView.IsVisible = false;
                }

                if (wResponse.isMivonoMapping)
                {
                    engineeringToolView.LayoutAnchorableMivonoCategoryView.IsVisible = true;
                }
                else
                {
                    engineeringToolView.LayoutAnchorableMivonoCategoryView.IsVisible = false;
                }
            }));
        }

        /// <summary>
        /// Empties the two category trees but leaves the BACnet tree as it is, unlike
        /// ClearAllMappingObservableCollection.
        /// </summary>
        public static void ClearMappingObservableCollection(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                engineeringToolView.observableCollectionMelvobexDeviceTree.Clear();
                engineeringToolView.observableCollectionMivonoDeviceTree.Clear();
                // ItemsSource is assigned the same, now empty, collections, so the tree views stay
                // bound to them.
                engineeringToolView.TreeViewMivonoCategoryView.ItemsSource = engineeringToolView.observableCollectionMivonoDeviceTree;
                engineeringToolView.TreeViewMelvobexCategoryView.ItemsSource = engineeringToolView.observableCollectionMelvobexDeviceTree;
                // The property grid's selection is cleared as well, so it no longer shows an
                // object once the trees are emptied.
                engineeringToolView.ItemsPropertiesGrid.SelectedObject = null;
            }));
        }
        /// <summary>
        /// Full reset: all three trees are emptied and rebound and the property grid is cleared.
        /// The four watermark methods on the view are called only after the collections are empty.
        /// </summary>
        public static void ClearAllMappingObservableCollection(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
           {
               engineeringToolView.observableCollectionBACnetTree.Clear();
               engineeringToolView.observableCollectionMelvobexDeviceTree.Clear();
               engineeringToolView.observableCollectionMivonoDeviceTree.Clear();
               engineeringToolView.TreeViewBACnet.ItemsSource = engineeringToolView.observableCollectionBACnetTree;
               engineeringToolView.TreeViewMivonoCategoryView.ItemsSource = engineeringToolView.observableCollectionMivonoDeviceTree;
               engineeringToolView.TreeViewMelvobexCategoryView.ItemsSource = engineeringToolView.observableCollectionMelvobexDeviceTree;
               engineeringToolView.ItemsPropertiesGrid.SelectedObject = null;
               engineeringToolView.BacnetDeviceWaterMark();
               engineeringToolView.MelvobexDeviceWaterMark();
               engineeringToolView.MivonoDeviceWaterMark();
               engineeringToolView.ObjectDeviceWaterMark();

           }));
        }

        /// <summary>
        /// Shows the BACnet pane and hides the two category panes; the properties grid is left as
        /// it is.
        /// </summary>
        public static void HideMappingLayout(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                engineeringToolView.LayoutAnchorableBACnetDevices.IsVisible = true;
                engineeringToolView.LayoutAnchorableMelvobexCategoryView.IsVisible = false;
                engineeringToolView.LayoutAnchorableMivonoCategoryView.IsVisible = false;
            }));
        }

        /// <summary>
        /// Empties only the BACnet tree and rebinds the tree view to the same collection.
        /// </summary>
        public static void ClearBACnetObservableCollection(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                engineeringToolView.observableCollectionBACnetTree.Clear();
                engineeringToolView.TreeViewBACnet.ItemsSource = engineeringToolView.observableCollectionBACnetTree;
            }));

        }

        /// <summary>
        /// Clears one folder node's children on the UI thread. A folder whose childNodes is null is
        /// left untouched rather than throwing.
        /// </summary>
        public static void ClearBACnetFolderObservableCollection(TreeViewData bacnetFolder)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
           {
               if (bacnetFolder.childNodes != null)
               {
                   bacnetFolder.childNodes.Clear();
               }

           }));

        }
        /// <summary>
        /// Same as ClearBACnetFolderObservableCollection, applied to a trend folder node.
        /// </summary>
        public static void ClearTrendFolderObservableCollection(TreeViewData trendFolder)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (trendFolder.childNodes != null)
                {
                    trendFolder.childNodes.Clear();
                }

            }));
        }

        /// <summary>
        /// Unlike most helpers here, this method and the two after it run on the calling thread
        /// without going through the dispatcher.
        /// </summary>
        public static void ClearScannedIPDeviceCollection(EngineeringToolView engineeringToolView)
        {

            engineeringToolView.scannedIpToolDevices.Clear();
        }

        public static void ClearSelectedContainersCollection(EngineeringToolView engineeringToolView)
        {

            engineeringToolView.selectedContainers.Clear();
        }
        public static void NullItemsPropertiesGrid(EngineeringToolView engineeringToolView)
        {
            engineeringToolView.ItemsPropertiesGrid.SelectedObject = null;
        }
        /// <summary>
        /// Restores the logged-out badge: the packaged default user image, an empty display name
        /// and the text "User".
        /// </summary>
        public static void ClearImage(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                engineeringToolView.LoginUserImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/engineeringTool;component/Resources/Images/user.png"));
                engineeringToolView.LoginUserName.Text = "";
                engineeringToolView.LoginUser.Text = "User";
            }));
        }

        /// <summary>
        /// Fills the login badge from UserDetail. The name fields are set only when a user name is
        /// stored, and the picture comes from the stored logo or a blank placeholder.
        /// </summary>
        public static void SetUserImage(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
           {
               if (UserDetail.GetUserName().Length > 0)
               {
                   // LoginUserName gets the Utilities.GetUserName form of the stored name, while
                   // LoginUser gets the raw stored name.
                   engineeringToolView.LoginUserName.Text = Utilities.GetUserName(UserDetail.GetUserName());
                   engineeringToolView.LoginUser.Text = UserDetail.GetUserName();
               }

               // Convert.FromBase64String throws FormatException on text that is not valid Base64,
               // and this catch then falls back to the blank placeholder. Bytes that decode but
               // cannot be read as a picture never reach this catch. BindImage swallows that error
               // and returns null, which leaves ImageSource null.
               try
               {
                   if (UserDetail.GetUserLogo().Length > 0)
                   {
                       string dataImage = Utilities.GetBase64BitStrringFromString(UserDetail.GetUserLogo());

                       engineeringToolView.LoginUserImage.ImageSource = BindImage(Convert.FromBase64String(dataImage));
                   }
                   else
                   {
                       engineeringToolView.LoginUserImage.ImageSource = BindImage(Convert.FromBase64String(Utilities.Blank64BitsImage()));

                   }
               }
               catch (Exception)
               {
                   engineeringToolView.LoginUserImage.ImageSource = BindImage(Convert.FromBase64String(Utilities.Blank64BitsImage()));
               }

           }));
        }

        /// <summary>
        /// Looks for an open window by FixStrings.IpToolString. If the window is an IpToolView, its
        /// scanned device list is cleared first. The window is closed in every case, even when the
        /// cast gives null.
        /// </summary>
        public static void CloseIpToolView()
        {
            Window existingWindow = null;
            if (Utilities.IsWindowOpen<Window>(FixStrings.IpToolString, ref existingWindow))
            {
                IpToolView ipToolView = existingWindow as IpToolView;
                if (ipToolView != null)
                {
                    if (ipToolView.scannedDevicesList != null)
                    {
                        ipToolView.scannedDevicesList.Clear();
                    }
                }
                existingWindow.Close();
            }
        }

        /// <summary>
        /// The site name is appended in parentheses to the fixed tool name; for example, siteName
        /// "North" gives the tool name followed by " (North)". ResetSiteName writes back the bare
        /// tool name.
        /// </summary>
        public static void SetSiteName(EngineeringToolView engineeringToolView, string siteName)
        {
            engineeringToolView.Tag = FixStrings.MIVONO_ENGINEERING_TOOL + " (" + siteName + ")";
        }

        public static void ResetSiteName(EngineeringToolView engineeringToolView)
        {
            engineeringToolView.Tag = FixStrings.MIVONO_ENGINEERING_TOOL;
        }

        /// <summary>
        /// Starts from defaults: Title and title are set to the stored site name and description is
        /// emptied. Each is then replaced by its argument only when that argument is non-null and
        /// non-empty. For example, title null and description "Floor 2" give the site name as title
        /// and "Floor 2" as description.
        /// </summary>
        public static void SetEngineeringToolTitleDescription(string title, string description, EngineeringToolView mainWindow)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                mainWindow.title = mainWindow.Title = UserDetail.GetSiteName();
                mainWindow.description = string.Empty;
                if (title != null && title.Length > 0)
                {
                    mainWindow.Title = title;
                    mainWindow.title = title;
                }
                if (description != null && description.Length > 0)
                {
                    mainWindow.description = description;
                }
            }));
        }
        /// <summary>
        /// Decodes image bytes into a BitmapImage through a MemoryStream. Any exception during
        /// initialisation, such as unrecognised image data, is swallowed and null is returned, so
        /// callers must cope with a null ImageSource.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapImage BindImage(byte[] binaryData)
        {
            try
            {
                System.Windows.Media.Imaging.BitmapImage iUserPhoto = new System.Windows.Media.Imaging.BitmapImage();
                iUserPhoto.BeginInit();
                iUserPhoto.StreamSource = new System.IO.MemoryStream(binaryData);
                iUserPhoto.EndInit();
                return iUserPhoto;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Both category panes are hidden first and then shown again according to the stored site
        /// type, compared with the enum's integer value as text. BOTH shows both panes, MELVOBEX or
        /// MIVONO shows one, and any other value leaves both hidden. The BACnet pane is not
        /// changed.
        /// </summary>
        public static void DashboardView(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
          {
              engineeringToolView.LayoutAnchorableMivonoCategoryView.IsVisible = false;
              engineeringToolView.LayoutAnchorableMelvobexCategoryView.IsVisible = false;

              if (UserDetail.GetSiteType() == ((int)SiteType.BOTH).ToString())
              {
                  engineeringToolView.LayoutAnchorableMivonoCategoryView.IsVisible = true;
                  engineeringToolView.LayoutAnchorableMelvobexCategoryView.IsVisible = true;
              }
              else if (UserDetail.GetSiteType() == ((int)SiteType.MELVOBEX).ToString())
              {
                  engineeringToolView.LayoutAnchorableMelvobexCategoryView.IsVisible = true;
              }
              else if (UserDetail.GetSiteType() == ((int)SiteType.MIVONO).ToString())
              {
                  engineeringToolView.LayoutAnchorableMivonoCategoryView.IsVisible = true;
              }

          }));
        }
    }
}
