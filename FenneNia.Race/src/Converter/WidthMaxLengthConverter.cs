/*
 * Turns a bound numeric value into a double, optionally reduced by an integer converter parameter,
 * for use as a width limit.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FenneNia.Race.Converter
{
    public class WidthMaxLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            // Null gives the double 0.
            if (value == null)
                return 0d;

            int val;
            if(parameter!=null && int.TryParse(parameter.ToString(),out val))
            {
                // For example, a value of 300 with parameter "20" yields 280.0; a non-numeric
                // value throws FormatException.
                return double.Parse(value.ToString()) - val;
            }

            return double.Parse(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
