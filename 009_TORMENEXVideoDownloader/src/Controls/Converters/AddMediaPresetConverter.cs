using System;
using System.Windows.Data;
using TORMENEX.VideoDownloader.Model.Enums;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using TORMENEX.VideoDownloader.ViewModels.Settings.AudioFormat;
using TORMENEX.VideoDownloader.ViewModels.Settings.VideoFormat;
using TORMENEX.Model.Media.DomainModels.SettingsParts;

namespace TORMENEX.VideoDownloader.Controls.Converters
{
    /// <summary>
    /// Produces a fresh preset view model that shares the quality and rounding mode collections of
    /// the bound format collection.
    /// </summary>
    public class AddMediaPresetConverter : IValueConverter
    {
        /// <summary>
        /// Returns null for any value that is not a MediaFormatCollection.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var mediaFormatCollection = value as MediaFormatCollection;
            if (mediaFormatCollection == null)
                return null;

            MediaPresetViewModel mediaPresetViewModel =
                new MediaPresetViewModel()
                {
                    QualityModeCollection = mediaFormatCollection.QualityModeCollection,
                    RoundingModeCollection = mediaFormatCollection.RoundingModeCollection,
                };

            return mediaPresetViewModel;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
