/*
 * Shows an element only when the bound ShowTimeModel equals the enum value whose number is passed
 * as the converter parameter, so several elements can each pick one display mode.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenneNia.Race.Models;

namespace FenneNia.Race.Converter
{
    public class ShowTimeModelToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            if (value == null)
                return Visibility.Collapsed;

            // Unboxing needs a boxed ShowTimeModel; a value of any other type throws
            // InvalidCastException.
            var model = (ShowTimeModel) value;

            int val;
            // A missing or non-numeric parameter never matches, so the element stays collapsed.
            if (parameter != null && int.TryParse(parameter.ToString(), out val))
            {
                var enumVal = (ShowTimeModel)val;
                if (model == enumVal)
                    return Visibility.Visible;
            }
            
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
