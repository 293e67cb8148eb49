using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TORMENEX.GUI.Converters
{
    /// <summary>
    /// Takes a brush and a parameter {from colour, to colour}: a solid brush of the first colour
    /// becomes one of the second, any other brush is returned as it is.
    /// </summary>
    public class CustomColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var colors = (object[])parameter;
            var brush = value as SolidColorBrush;
            if (brush != null && brush.Color == (Color)colors[0])
                return new SolidColorBrush((Color)colors[1]);
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
