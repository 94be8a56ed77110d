// Stands in for the containers of Xceed.Wpf.AvalonDock.Layout: LayoutRoot (holds the RootPanel), LayoutPanel
// (lays its children side by side or one above the other) and LayoutAnchorablePane (holds LayoutAnchorables),
// with DockWidth/DockHeight for the share a child takes of its panel.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    [ContentProperty(nameof(RootPanel))]
    public class LayoutRoot : LayoutElement
    {
        public LayoutPanel RootPanel { get; set; }
    }

    public abstract class LayoutGroupBase : LayoutElement
    {
        public GridLength DockWidth { get; set; } = new GridLength(1, GridUnitType.Star);

        public GridLength DockHeight { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    [ContentProperty(nameof(Children))]
    public class LayoutPanel : LayoutGroupBase
    {
        public Orientation Orientation { get; set; } = Orientation.Horizontal;

        public ObservableCollection<LayoutGroupBase> Children { get; } = new ObservableCollection<LayoutGroupBase>();
    }

    [ContentProperty(nameof(Children))]
    public class LayoutAnchorablePane : LayoutGroupBase
    {
        public ObservableCollection<LayoutAnchorable> Children { get; } = new ObservableCollection<LayoutAnchorable>();
    }
}
