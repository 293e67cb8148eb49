using TORMENEX.VideoDownloader.Common.Exceptions.BLLExceptions.ModelExceptions;
using TORMENEX.VideoDownloader.Model.CustomExceptions;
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
        /// The parameter chooses which collection of the grandparent is returned. A null value or
        /// an unknown parameter throws instead of returning null.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            var mediaFormat = value as MediaFormat;
            if (mediaFormat == null)
                 throw new MyNotImplementedConvertationException("Result reason (Converters):\r\n\r\n'value' parameter is null");


            // Assumes the media format's parent is a MediaPresetViewModel; any other parent makes
            // this cast throw.
            var mediaFormatCollection = ((MediaPresetViewModel)mediaFormat.ParentViewModel).ParentViewModel;
            var collection = parameter as String;
            switch (collection)
            {
                case "AudioFormatCollection":
                    return mediaFormatCollection.AudioFormatCollection;
                case "VideoFormatCollection":
                    return mediaFormatCollection.VideoFormatCollection;
                default:
                    throw new MyNotImplementedConvertationException("Result reason (Converters):\r\n\r\nThe 'parameter' parameter value '{0}' is not implemented".Replace("{0}", collection));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
