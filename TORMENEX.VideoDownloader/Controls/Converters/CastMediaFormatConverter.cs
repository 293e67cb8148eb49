using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using System;
using System.Windows.Data;

namespace TORMENEX.VideoDownloader.Controls.Converters
{
    public class CastMediaFormatConverter : IValueConverter
    {
        /// <summary>
        /// The parameter chooses which codec list of the preset dialog is returned. A value that
        /// is not the dialog's view model, or an unknown parameter, throws instead of returning null.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            var presetViewModel = value as SettingsMediaPresetViewModel;
            if (presetViewModel == null)
                 throw new NotImplementedException("Result reason (Converters):\r\n\r\n'value' parameter is null");

            var collection = parameter as String;
            switch (collection)
            {
                case "AudioFormatCollection":
                    return presetViewModel.AudioFormatCodecs;
                case "VideoFormatCollection":
                    return presetViewModel.VideoFormatCodecs;
                default:
                    throw new NotImplementedException("Result reason (Converters):\r\n\r\nThe 'parameter' parameter value '{0}' is not implemented".Replace("{0}", collection));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
