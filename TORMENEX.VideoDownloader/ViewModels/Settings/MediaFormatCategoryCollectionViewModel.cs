/*
 * A collection view model for media format categories that adds an IsReset flag with no
 * notification and replaces the inherited Filter with an auto-property.
 */
using TORMENEX.GUI.ViewModels;

namespace TORMENEX.VideoDownloader.ViewModels.Settings
{
    public class MediaFormatCategoryCollectionViewModel : ViewModelCollection
    {
        private bool isReset;
        public bool IsReset { get { return isReset; } set { isReset = value; } }

        #region Overrided Methods
                
        /// <summary>
        /// The override keeps whatever string is assigned and returns it unchanged.
        /// </summary>
        public override string Filter { get; set; }
        #endregion

        public MediaFormatCategoryCollectionViewModel() : base()
        {
        }        
    }
}
