/*
 * Maps a match-result string to the brush used for its text colour, and gives white when no value
 * is bound or the result is unknown; converting back always yields an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FenneNia.Profile.Converter
{
    /// <summary>
    /// 比赛结果前景色转换器
    /// </summary>
    public class RaceResultForegroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return new SolidColorBrush(Colors.White);

            string result = value.ToString();
            // Matching is on exact text, so the three result words must arrive exactly as written
            // in these cases, with no extra spaces.
            switch (result)
            {
                case "胜利":
                    return new SolidColorBrush(Color.FromRgb(153, 218, 11));
                case "失败":
                    return new SolidColorBrush(Colors.Red);
                case "平局":
                    return new SolidColorBrush(Color.FromRgb(0, 187, 255));
            }
            return new SolidColorBrush(Colors.White);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
