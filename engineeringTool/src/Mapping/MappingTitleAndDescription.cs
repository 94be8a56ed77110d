/*
 * Sets the mapping title, description and window caption on the main view through the UI
 * dispatcher, so callers on any thread can use these methods.
 */
using engineeringTool.Services;
using engineeringTool.Views;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace engineeringTool.Mapping
{
    public class MappingTitleAndDescription
    {
        public static void SetTitleAndDescriptionOfMapping(string title, string description, EngineeringToolView engineeringToolView)
        {
            // Invoke blocks until the UI thread has run the delegate. title and description are
            // view members separate from the window's own Title.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                new ThreadStart(delegate
                {
                    engineeringToolView.title = title;
                    engineeringToolView.description = description;
                }));
        }

        public static void SetWindowTitle(string title, EngineeringToolView engineeringToolView)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
              new ThreadStart(delegate
              {
                  engineeringToolView.Title = title;
              }));
        }
    }
}
