// Stands in for Xceed.Wpf.Toolkit.PropertyGrid.PropertyGrid: lists the browsable properties of SelectedObject
// by category, a name and a value box for each (read-only properties can't be edited), under an optional title.
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public class PropertyGrid : UserControl
    {
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register(nameof(SelectedObject), typeof(object), typeof(PropertyGrid),
                new FrameworkPropertyMetadata(null, (d, e) => ((PropertyGrid)d).ShowSelectedObject()));

        public static readonly DependencyProperty SelectedObjectTypeNameProperty =
            DependencyProperty.Register(nameof(SelectedObjectTypeName), typeof(string), typeof(PropertyGrid), new FrameworkPropertyMetadata(string.Empty));

        public static readonly DependencyProperty ShowTitleProperty =
            DependencyProperty.Register(nameof(ShowTitle), typeof(bool), typeof(PropertyGrid), new FrameworkPropertyMetadata(true));

        readonly Grid rows = new Grid();

        /// <summary>
        /// No toolbar, search box or sort buttons here. Xceed's PropertyGrid shows them above the
        /// list by default.
        /// </summary>
        public PropertyGrid()
        {
            rows.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rows.ColumnDefinitions.Add(new ColumnDefinition());
            TextBlock title = new TextBlock { FontWeight = FontWeights.Bold, Margin = new Thickness(4) };
            title.SetBinding(TextBlock.TextProperty, new Binding(nameof(SelectedObjectTypeName)) { Source = this });
            title.SetBinding(VisibilityProperty, new Binding(nameof(ShowTitle)) { Source = this, Converter = new BooleanToVisibilityConverter() });
            DockPanel.SetDock(title, Dock.Top);
            DockPanel panel = new DockPanel();
            panel.Children.Add(title);
            panel.Children.Add(new ScrollViewer { Content = rows, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = panel;
        }

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        /// <summary>The DisplayName of the selected object's type, else the type's name.</summary>
        public string SelectedObjectTypeName
        {
            get { return (string)GetValue(SelectedObjectTypeNameProperty); }
            set { SetValue(SelectedObjectTypeNameProperty, value); }
        }

        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }

        void ShowSelectedObject()
        {
            object selected = SelectedObject;
            rows.Children.Clear();
            rows.RowDefinitions.Clear();
            if (selected == null)
            {
                SelectedObjectTypeName = string.Empty;
                return;
            }
            DisplayNameAttribute typeName = TypeDescriptor.GetAttributes(selected).OfType<DisplayNameAttribute>().FirstOrDefault();
            SelectedObjectTypeName = string.IsNullOrEmpty(typeName?.DisplayName) ? selected.GetType().Name : typeName.DisplayName;

            string category = null;
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(selected).Cast<PropertyDescriptor>()
                .Where(p => p.IsBrowsable).OrderBy(p => p.Category).ThenBy(p => p.DisplayName))
            {
                if (property.Category != category)
                {
                    category = property.Category;
                    TextBlock header = new TextBlock { Text = category, FontWeight = FontWeights.SemiBold, Background = SystemColors.ControlBrush, Padding = new Thickness(4, 2, 4, 2) };
                    Grid.SetColumnSpan(header, 2);
                    AddRow(header, null);
                }
                TextBlock name = new TextBlock { Text = property.DisplayName, Margin = new Thickness(12, 2, 8, 2), ToolTip = string.IsNullOrEmpty(property.Description) ? null : property.Description };
                // Every property gets a TextBox and is edited as text. Xceed's PropertyGrid
                // instead picks an editor by type, such as a check box for bool or a combo box for
                // an enum.
                TextBox value = new TextBox { IsReadOnly = property.IsReadOnly, BorderThickness = new Thickness(0), Margin = new Thickness(0, 2, 4, 2) };
                value.SetBinding(TextBox.TextProperty, new Binding
                {
                    Path = new PropertyPath("(0)", property),
                    Source = selected,
                    Mode = property.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay
                });
                AddRow(name, value);
            }
        }

        void AddRow(UIElement first, UIElement second)
        {
            rows.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            int row = rows.RowDefinitions.Count - 1;
            Grid.SetRow(first, row);
            rows.Children.Add(first);
            if (second != null)
            {
                Grid.SetRow(second, row);
                Grid.SetColumn(second, 1);
                rows.Children.Add(second);
            }
        }
    }
}
