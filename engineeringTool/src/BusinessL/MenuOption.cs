/*
 * Sets which menu items of EngineeringToolView are shown in four states: application start, after
 * login, after site selection and after opening a mapping. Each method applies its changes through
 * Application.Current.Dispatcher.Invoke, which blocks the caller until the UI thread has run them,
 * so it can be called from a worker thread. No method sets every item, so an item a method leaves
 * out keeps the visibility an earlier call gave it, and the menu depends on call order. For
 * example, only the start and login methods set MuiLogout, so after site selection it stays
 * visible from login.
 */
using engineeringTool.Views;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using engineeringTool.Properties;

namespace engineeringTool.BusinessL
{
    public class MenuOption
    {
        /// <summary>
        /// Start state: only the login and file menus are visible. MuiContainer is not set here, so
        /// it keeps whatever visibility the view already has.
        /// </summary>
        public static void SetMenuAndControllerOnApplicationStart(EngineeringToolView engineeringToolView)
        {
            // Invoke runs the delegate synchronously on the UI thread. WPF throws when a
            // Visibility is set from a thread other than the one owning the view.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                engineeringToolView.MuiLogin.Visibility = Visibility.Visible;
                engineeringToolView.MuiNewSentinell.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiSelectSite.Visibility = Visibility.Collapsed;
                engineeringToolView.muFile.Visibility = Visibility.Visible;
                engineeringToolView.muCreate.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiCreateOpenMapping.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiSave.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiView.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiUserProfile.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiLogout.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiCloseSite.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiOpenIpToolView.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiOpenFromLocally.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiCompanyDetails.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiAssignDevice.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// After login, the login entry is hidden and the site, create, new, company, profile and
        /// logout entries appear. MuiView and MuiOpenIpToolView are not set, so they stay collapsed
        /// from the start method.
        /// </summary>
        public static void SetMenuAndControllerAfterLogin(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                engineeringToolView.muFile.Visibility = Visibility.Visible;
                engineeringToolView.MuiSelectSite.Visibility = Visibility.Visible;
                engineeringToolView.MuiContainer.Visibility = Visibility.Collapsed;
                engineeringToolView.muCreate.Visibility = Visibility.Visible;
                engineeringToolView.MuiNewSentinell.Visibility = Visibility.Visible;
                engineeringToolView.MuiSave.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiCloseSite.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiCreateOpenMapping.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiOpenFromLocally.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiCompanyDetails.Visibility = Visibility.Visible;
                engineeringToolView.MuiUserProfile.Visibility = Visibility.Visible;
                engineeringToolView.MuiLogout.Visibility = Visibility.Visible;
                engineeringToolView.MuiLogin.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiAssignDevice.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Adds the container, close-site, mapping and open-from-locally entries; save and
        /// assign-device stay collapsed until a mapping is opened.
        /// </summary>
        public static void SetMenuAndControllerAfterSiteSelection(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                engineeringToolView.muFile.Visibility = Visibility.Visible;
                engineeringToolView.MuiSelectSite.Visibility = Visibility.Visible;
                engineeringToolView.muCreate.Visibility = Visibility.Visible;
                engineeringToolView.MuiContainer.Visibility = Visibility.Visible;
                engineeringToolView.MuiCloseSite.Visibility = Visibility.Visible;
                engineeringToolView.MuiCreateOpenMapping.Visibility = Visibility.Visible;
                engineeringToolView.MuiNewSentinell.Visibility = Visibility.Visible;
                engineeringToolView.MuiSave.Visibility = Visibility.Collapsed;
                engineeringToolView.MuiOpenFromLocally.Visibility = Visibility.Visible;
                engineeringToolView.MuiAssignDevice.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Shows the same items as after site selection, plus MuiSave and MuiAssignDevice.
        /// </summary>
        public static void SetMenuAndControllerAfterOpenMapping(EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                engineeringToolView.muFile.Visibility = Visibility.Visible;
                engineeringToolView.MuiSelectSite.Visibility = Visibility.Visible;
                engineeringToolView.MuiContainer.Visibility = Visibility.Visible;
                engineeringToolView.MuiNewSentinell.Visibility = Visibility.Visible;
                engineeringToolView.MuiCloseSite.Visibility = Visibility.Visible;
                engineeringToolView.muCreate.Visibility = Visibility.Visible;
                engineeringToolView.MuiCreateOpenMapping.Visibility = Visibility.Visible;
                engineeringToolView.MuiSave.Visibility = Visibility.Visible;
                engineeringToolView.MuiOpenFromLocally.Visibility = Visibility.Visible;
                engineeringToolView.MuiAssignDevice.Visibility = Visibility.Visible;
            }));
        }
    }
}
