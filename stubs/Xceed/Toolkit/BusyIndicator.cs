// Stands in for Xceed.Wpf.Toolkit.BusyIndicator: a ContentControl that, while IsBusy, disables its content
// and lays a shade with BusyContent and a running progress bar over it (template in Themes/Generic.xaml).
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class BusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(BusyIndicator), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty BusyContentProperty =
            DependencyProperty.Register(nameof(BusyContent), typeof(object), typeof(BusyIndicator), new FrameworkPropertyMetadata("Please wait..."));

        static BusyIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BusyIndicator), new FrameworkPropertyMetadata(typeof(BusyIndicator)));
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public object BusyContent
        {
            get { return GetValue(BusyContentProperty); }
            set { SetValue(BusyContentProperty, value); }
        }
    }
}
