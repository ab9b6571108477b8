/*
 * Formats a number for display by putting a plus sign before positive values; converting back
 * always yields an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FenneNia.Profile.Converter
{
    /// <summary>
    /// 加号转换器
    /// </summary>
    public class NumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            int result = System.Convert.ToInt32(value);
            // Only positive values get a sign: 5 becomes "+5", while 0 and -3 come back as the
            // plain int.
            if (result > 0)
                return "+"+ result;
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
