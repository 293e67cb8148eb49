using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TORMENEX.GUI.Behaviours
{
    /// <summary>
    /// Attached source of an Image; the image shows it as its Source (a GIF shows its first frame).
    /// </summary>
    public static class ImageBehavior
    {
        public static readonly DependencyProperty AnimatedSourceProperty = DependencyProperty.RegisterAttached("AnimatedSource",
            typeof(ImageSource), typeof(ImageBehavior), new PropertyMetadata(null, (d, e) => ((Image)d).Source = (ImageSource)e.NewValue));
    }
}
