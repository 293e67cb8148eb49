using System;
using System.Windows.Data;
using TORMENEX.Common;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using TORMENEX.Model.Media.DomainModels.SettingsParts;

namespace TORMENEX.VideoDownloader.Controls.Converters
{
    /// <summary>
    /// Produces a fresh preset view model, with an ID of its own, for the bound format.
    /// </summary>
    public class AddMediaPresetConverter : IValueConverter
    {
        /// <summary>
        /// Returns null for any value that is not a MediaFormatViewModel.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var mediaFormatViewModel = value as MediaFormatViewModel;
            if (mediaFormatViewModel == null)
                return null;

            return new MediaPresetViewModel(ObjectID.GenerateNewID());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
