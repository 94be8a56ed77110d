// Stands in for Xceed.Wpf.AvalonDock.Layout.LayoutElement: the base of the layout model, telling of every
// property change through PropertyChanged.
using System.ComponentModel;
using System.Windows;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutElement : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
