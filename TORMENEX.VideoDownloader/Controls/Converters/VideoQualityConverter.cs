/*
 * Shows a bound value as text with every "x" turned into "/"; the reverse direction converts
 * nothing.
 */
using System;
using System.Windows.Data;

namespace TORMENEX.VideoDownloader.Controls.Converters
{
    public class VideoQualityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            // Every x is replaced, so 1920x1080 shows as 1920/1080.
            return value.ToString().Replace("x", "/");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
