// Stands in for Xceed.Wpf.AvalonDock.Controls.LayoutPanelControl: a Grid with one column (or row) per child of
// a LayoutPanel, sized by the child's DockWidth (or DockHeight), with splitters between; a child with nothing
// visible in it takes no room.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock.Controls
{
    internal interface ILayoutControl
    {
        /// <summary>Shows what is visible inside; true when anything is.</summary>
        bool UpdateVisibility();
    }

    public class LayoutPanelControl : Grid, ILayoutControl
    {
        class Slot
        {
            public FrameworkElement View;
            public DefinitionBase Definition;
            public GridSplitter Splitter;
            public GridLength Length;
        }

        readonly bool horizontal;
        readonly List<Slot> slots = new List<Slot>();

        /// <summary>
        /// The views are made once, here, from model.Children. Unlike AvalonDock, whose layout
        /// controls follow later changes to the model, this stub never shows a child added
        /// afterwards or removes one taken away.
        /// </summary>
        internal LayoutPanelControl(LayoutPanel model, DockingManager manager)
        {
            horizontal = model.Orientation == Orientation.Horizontal;
            foreach (LayoutGroupBase child in model.Children)
            {
                Slot slot = new Slot { View = manager.CreateView(child), Length = horizontal ? child.DockWidth : child.DockHeight };
                if (slots.Count > 0)
                {
                    slot.Splitter = new GridSplitter { ResizeBehavior = GridResizeBehavior.PreviousAndNext, HorizontalAlignment = HorizontalAlignment.Stretch };
                    slot.Splitter.ResizeDirection = horizontal ? GridResizeDirection.Columns : GridResizeDirection.Rows;
                    slot.Splitter.SetValue(horizontal ? WidthProperty : HeightProperty, 4.0);
                    Add(slot.Splitter, GridLength.Auto);
                }
                slot.Definition = Add(slot.View, slot.Length);
                slots.Add(slot);
            }
        }

        DependencyProperty LengthProperty => horizontal ? ColumnDefinition.WidthProperty : RowDefinition.HeightProperty;

        DefinitionBase Add(UIElement element, GridLength length)
        {
            DefinitionBase definition;
            if (horizontal)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = length });
                definition = ColumnDefinitions[ColumnDefinitions.Count - 1];
                SetColumn(element, ColumnDefinitions.Count - 1);
            }
            else
            {
                RowDefinitions.Add(new RowDefinition { Height = length });
                definition = RowDefinitions[RowDefinitions.Count - 1];
                SetRow(element, RowDefinitions.Count - 1);
            }
            Children.Add(element);
            return definition;
        }

        public bool UpdateVisibility()
        {
            bool any = false;
            foreach (Slot slot in slots)
            {
                bool wasShown = slot.View.Visibility == Visibility.Visible;
                bool shown = ((ILayoutControl)slot.View).UpdateVisibility();
                if (wasShown && !shown)
                {
                    // keeps the size the user may have dragged it to
                    slot.Length = (GridLength)slot.Definition.GetValue(LengthProperty);
                }
                slot.Definition.SetValue(LengthProperty, shown ? slot.Length : new GridLength(0));
                slot.View.Visibility = shown ? Visibility.Visible : Visibility.Collapsed;
                if (slot.Splitter != null)
                {
                    slot.Splitter.Visibility = shown && any ? Visibility.Visible : Visibility.Collapsed;
                }
                any |= shown;
            }
            return any;
        }
    }
}
