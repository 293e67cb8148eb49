/*
 * A collection view model for media presets that adds a settable DefaultPreset and overrides the
 * filter test.
 */
using TORMENEX.GUI.ViewModels;

namespace TORMENEX.VideoDownloader.ViewModels.Settings
{
    public class MediaPresetCollectionViewModel : ViewModelCollection
    {
        public MediaPresetViewModel DefaultPreset { get; set; }

        #region Overrided Methods    
        /// <summary>
        /// Returns true for every item without reading it, whatever the current filter is.
        /// </summary>
        public override bool IsItemContainsFilter(ViewModelCollectionItem item)
        {
            return true;
        }
        #endregion

        public MediaPresetCollectionViewModel()
            : base()
        {            
        }
    }
}
