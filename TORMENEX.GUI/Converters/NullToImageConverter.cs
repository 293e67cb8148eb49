/*
 * Value converter that returns one shared image whatever it is given: a steel-blue ring drawn in
 * code at 16 by 16, created and frozen once in a static field. Converting back throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace TORMENEX.GUI.Converters
{
    /// <summary>
    /// Whatever the input, gives the "loading" image of LoaderSize: a ring drawn in code.
    /// </summary>
    public class NullToImageConverter : IValueConverter
    {
        public enum ImageSize
        {
            Size16x16
        }

        private static readonly ImageSource loader16x16 = CreateLoader(16);

        public ImageSize LoaderSize { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return loader16x16;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static ImageSource CreateLoader(double size)
        {
            // For size 16 the centre is (8,8) and the radius 6, so the 2-pixel pen, which
            // straddles the outline, covers radius 5 to 7 and stays inside the 16-pixel box.
            var ring = new EllipseGeometry(new Point(size / 2, size / 2), size / 2 - 2, size / 2 - 2);
            var image = new DrawingImage(new GeometryDrawing(null, new Pen(Brushes.SteelBlue, 2), ring));
            image.Freeze();
            return image;
        }
    }
}
