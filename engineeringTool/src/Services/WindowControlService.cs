/*
 * Keeps two process-wide static values, the main EngineeringToolView window and an API retry flag,
 * behind getters and setters. GetMainWindow returns null until SetMainWindow runs. The flag starts
 * false, and SetDefaultRetryAPI resets it to false.
 */
using engineeringTool.Views;

namespace engineeringTool.Services
{
   public class WindowControlService
    {
        private static EngineeringToolView mainWindow;
        private static bool API_RETRY = false;

        public static void SetMainWindow(EngineeringToolView engineeringToolView)
        {
            mainWindow = engineeringToolView;
        }

        public static EngineeringToolView GetMainWindow()
        {
            return mainWindow;
        }

        public static bool GetRetryAPI()
        {
            return API_RETRY;
        }

        public static void SetRetryAPI(bool retryAPi)
        {
            API_RETRY = retryAPi;
        }

        public static void SetDefaultRetryAPI()
        {
            API_RETRY = false;
        }
    }
}
