/*
 * Groups the formats-and-presets part of the settings: a list of format categories, a wrapper
 * holding the selected preset, the selected format and a preset filter string. The category list
 * and the preset wrapper are created in the constructor, and their private setters mean only this
 * class can replace them. SelectedFormat and PresetFilter are plain auto-properties that raise no
 * change notification.
 */
using System.ComponentModel;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.GUI.Views;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Model;

namespace TORMENEX.VideoDownloader.ViewModels.Settings
{
    public class MediaFormatsAndPresetsViewModel : ViewModel
    {
        #region Properties
        public MediaFormatCategoryCollectionViewModel MediaFormatCategories { get; private set; }

        /// <summary>
        /// The chosen preset is held inside the SelectedObjectViewModel wrapper rather than
        /// directly, and the wrapper object stays the same after construction.
        /// </summary>
        public SelectedObjectViewModel<MediaPresetViewModel> SelectedPreset { get; private set; }
        
        public MediaFormatViewModel SelectedFormat { get; set; }

        public string PresetFilter { get; set; }
        #endregion

        public MediaFormatsAndPresetsViewModel()
            : base()
        {
            MediaFormatCategories = new MediaFormatCategoryCollectionViewModel();
            SelectedPreset = new SelectedObjectViewModel<MediaPresetViewModel>();
        }

        private void MediaFormatCategories_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
