/*
 * A collection view model subclass that adds no members and only chains to the parameterless
 * ViewModelCollection constructor.
 */
using TORMENEX.GUI.ViewModels;

namespace TORMENEX.VideoDownloader.ViewModels.Settings
{
    public class DefaultVideoQualityCollectionViewModel : ViewModelCollection    
    {
        public DefaultVideoQualityCollectionViewModel() : base()
        {
        }
    }        
}
