/*
 * Maps a bound boolean to Visible or Hidden, so a false value hides the element but keeps its
 * layout space.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FenneNia.Race.Converter
{
    /// <summary>
    /// bool转换成Visibility
    /// </summary>
    public class BooleanToHiddenConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            // Parsing the text accepts a bool or a string such as "true". Null throws
            // NullReferenceException and other text throws FormatException.
            bool val = bool.Parse(value.ToString());
            if (val)
            {
                return System.Windows.Visibility.Visible;
            }
            
            return System.Windows.Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
