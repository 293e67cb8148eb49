using System;
using System.Windows.Data;
using TORMENEX.GUI.Helpers;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.Media.DomainModels.EncodingParts;
using TORMENEX.Model.Media.DomainModels.SettingsParts;

namespace TORMENEX.VideoDownloader.Controls.Converters
{
    public class MediaFormatSelectedItemConverter : IValueConverter
    {
        /// <summary>
        /// Returns null for the format and codec array pick items. Any other non-null value must be
        /// a PickItem of QualityMode, or the cast throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            Object selectedItem = value;

            if (selectedItem is PickItem<AudioFormat[]> ||
                selectedItem is PickItem<VideoFormat[]> ||
                selectedItem is PickItem<AudioFormatCodec[]> ||
                selectedItem is PickItem<VideoFormatCodec[]>
                )
                return null;

            return ((PickItem<QualityMode>)selectedItem).Key;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
