using engineeringTool.Models;
using System;
using System.Windows;
using System.Windows.Data;

namespace engineeringTool.Entities
{
    /// <summary>
    /// Shows a tooltip only for nodes whose type string matches the MELVOBEX_OBJECT enum member. A
    /// null value always collapses.
    /// </summary>
    public class TooltipVisibilityByObjectTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Compares string forms, so the bound value may be the enum itself or its name as
            // text.
            if (value?.ToString() == CustomEnumOfMelvobexMapping.MELVOBEX_OBJECT.ToString())
            {
                return Visibility.Visible;
            }
            else
            {
                 return Visibility.Collapsed;
            }

        }
        /// <summary>
        /// One-way only. A two-way binding would throw here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
