using System;
using System.Windows.Data;
using TORMENEX.GUI.Helpers;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.VideoDownloader.Controls.Converters
{
    public class MediaFormatSelectedItemConverter : IValueConverter
    {
        /// <summary>
        /// Gives the ID of the option a selected item stands for. Any other non-null value than an
        /// option item makes the cast throw.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            return ((BaseDomainModel)((ViewModelCollectionItem)value).Value).ID;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
