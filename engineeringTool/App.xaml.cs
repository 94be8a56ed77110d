using System.Threading;
using System.Windows;

namespace engineeringTool
{
    public partial class App : Application
    {
        // Same name as EngineeringToolView.singleton: a second instance quits here, before the
        // window's constructor runs.
        private static Mutex instance;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            instance = new Mutex(true, "engineeringTool", out bool createdNew);
            if (!createdNew)
            {
                Shutdown();
                return;
            }
            Views.EngineeringToolView main = new Views.EngineeringToolView();
            MainWindow = main;
            main.Show();
        }
    }
}
