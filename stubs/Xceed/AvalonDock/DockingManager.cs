// Stands in for Xceed.Wpf.AvalonDock.DockingManager: shows its Layout (a LayoutRoot) as plain WPF controls,
// hides panes whose anchorables are all hidden, and keeps one LayoutContent active: the one the user last
// clicked or moved the keyboard focus into. No floating, docking by drag or auto-hide.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    [ContentProperty(nameof(Layout))]
    public class DockingManager : ContentControl
    {
        LayoutRoot layout;
        /// <summary>
        /// Private in this stub. AvalonDock's DockingManager exposes the active content as its
        /// public ActiveContent dependency property.
        /// </summary>
        LayoutContent activeContent;

        public LayoutRoot Layout
        {
            get { return layout; }
            set
            {
                layout = value;
                Content = layout?.RootPanel == null ? null : CreateView(layout.RootPanel);
                UpdateVisibility();
            }
        }

        internal FrameworkElement CreateView(LayoutGroupBase group)
        {
            if (group is LayoutPanel panel)
            {
                return new LayoutPanelControl(panel, this);
            }
            if (group is LayoutAnchorablePane pane)
            {
                foreach (LayoutAnchorable anchorable in pane.Children)
                {
                    anchorable.PropertyChanged += Anchorable_PropertyChanged;
                }
                return new LayoutAnchorablePaneControl(pane, this);
            }
            throw new NotSupportedException(group.GetType().Name);
        }

        void Anchorable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LayoutAnchorable.IsVisible))
            {
                UpdateVisibility();
            }
        }

        void UpdateVisibility()
        {
            if (Content is ILayoutControl root)
            {
                ((UIElement)root).Visibility = root.UpdateVisibility() ? Visibility.Visible : Visibility.Collapsed;
            }
            if (activeContent is LayoutAnchorable anchorable && !anchorable.IsVisible)
            {
                Activate(null);
            }
        }

        internal void Activate(LayoutContent content)
        {
            if (content != activeContent)
            {
                LayoutContent previous = activeContent;
                activeContent = content;
                if (previous != null)
                {
                    previous.IsActive = false;
                }
                if (content != null)
                {
                    content.IsActive = true;
                }
            }
        }
    }
}
