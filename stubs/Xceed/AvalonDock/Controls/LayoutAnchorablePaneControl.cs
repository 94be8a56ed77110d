// Stands in for Xceed.Wpf.AvalonDock.Controls.LayoutAnchorablePaneControl: a TabControl with one tab per
// LayoutAnchorable (header Title, content Content); hidden anchorables lose their tab, and the tab the user
// clicks or moves the keyboard focus into makes its anchorable the active content.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock.Controls
{
    public class LayoutAnchorablePaneControl : TabControl, ILayoutControl
    {
        readonly DockingManager manager;

        internal LayoutAnchorablePaneControl(LayoutAnchorablePane model, DockingManager manager)
        {
            this.manager = manager;
            foreach (LayoutAnchorable anchorable in model.Children)
            {
                TabItem tab = new TabItem { Tag = anchorable };
                tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding(nameof(LayoutContent.Title)) { Source = anchorable });
                tab.SetBinding(ContentControl.ContentProperty, new Binding(nameof(LayoutContent.Content)) { Source = anchorable });
                Items.Add(tab);
            }
        }

        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Focus on a tab header (before the tab is selected) activates that tab, focus in the content the selected one.
            TabItem tab = e.NewFocus as TabItem;
            Activate(tab != null && tab.Parent == this ? tab : SelectedItem as TabItem);
            base.OnPreviewGotKeyboardFocus(e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            Activate(SelectedItem as TabItem);
            base.OnMouseLeftButtonDown(e);
        }

        void Activate(TabItem tab)
        {
            if (tab != null)
            {
                manager.Activate((LayoutContent)tab.Tag);
            }
        }

        public bool UpdateVisibility()
        {
            TabItem first = null;
            foreach (TabItem tab in Items)
            {
                bool shown = ((LayoutAnchorable)tab.Tag).IsVisible;
                tab.Visibility = shown ? Visibility.Visible : Visibility.Collapsed;
                if (shown && first == null)
                {
                    first = tab;
                }
            }
            if (!(SelectedItem is TabItem selected) || selected.Visibility != Visibility.Visible)
            {
                SelectedItem = first;
            }
            return first != null;
        }
    }
}
