/*
 * A collection view model for update periods that only chains to the base constructor and exposes
 * a public method with the EventHandler signature, so it can be attached to an event.
 */
using System;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.BLL;

namespace TORMENEX.VideoDownloader.ViewModels.Settings
{
    public class UpdatePeriodCollectionViewModel : ViewModelCollection    
    {
        public UpdatePeriodCollectionViewModel() : base()
        {
        }

        public void Localizator_ApplyLanguageAndCultureChanged(object sender, EventArgs e)
        {            
        }
    }        
}
