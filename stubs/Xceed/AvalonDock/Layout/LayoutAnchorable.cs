// Stands in for Xceed.Wpf.AvalonDock.Layout.LayoutAnchorable: content of a LayoutAnchorablePane that can be
// hidden and shown again (IsVisible).
namespace Xceed.Wpf.AvalonDock.Layout
{
    public class LayoutAnchorable : LayoutContent
    {
        bool isVisible = true;

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    RaisePropertyChanged(nameof(IsVisible));
                }
            }
        }
    }
}
