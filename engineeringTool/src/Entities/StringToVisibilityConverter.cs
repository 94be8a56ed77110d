/*
 * Maps a bound value to Visibility for one-way bindings: a null or empty string collapses the
 * element and any other string shows it, while converting back throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace engineeringTool.Entities
{
    public class StringToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           // value as string yields null for non-string values, so those collapse as well.
           return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
