using Ninject;
using TORMENEX.GUI.Helpers;
using TORMENEX.GUI.Localizator;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL.Abstract;
using TORMENEX.VideoDownloader.System.Common.Helpers;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.VideoDownloader.Presenters
{
    public class SettingsPresenter : BasePresenter
    {
        private SettingsViewModel settingsViewModel = null;



        /// <summary>
        /// The first call only fetches the view model and saves nothing. Later calls gather the
        /// values, save them, rebuild the view model from what was saved, and then run the
        /// after-save step.
        /// </summary>
        public void SaveIfNeed()
        {
            if (settingsViewModel == null)
            {
                settingsViewModel = serviceReceiver.GetService<SettingsViewModel>();
                return;
            }

            var newDegreeOfParallelism = ResolveDegreeOfParallelism();
            var newAutomaticSuggestionIfClipboardContainVideoURL = settingsViewModel.AutomaticSuggestion;
            var newUseSavedMediaSettings = settingsViewModel.UseSavedMediaSettings;
            var newInternetProxy = ResolveInternetProxy();

            var settingsModule = Connector.Kernel.Get<ISettingsModule>();
            var savedSettings = settingsModule.SaveSettingsDependentBeforeSave(newDegreeOfParallelism,
                                                                         newAutomaticSuggestionIfClipboardContainVideoURL,
                                                                         newUseSavedMediaSettings,
                                                                         newInternetProxy);

            settingsModule.Save();
            settingsViewModel = SettingsModelToViewModelHelper.CastToViewModel(savedSettings);

            settingsModule.SaveSettingsDependentAfterSave();
        }


        /// <summary>
        /// The localized auto-detect text maps to 0. Any other non-numeric text makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private int ResolveDegreeOfParallelism()
        {
            return settingsViewModel.DegreeOfParallelism == Localizator.GetInstance()[Common.Localizator.Text.SETTINGS_VIEW_LBLNUMBERPARALLELDOWNLOADS_AUTODETECTION].Content.ToString() ? 0 :
                System.Convert.ToInt32(settingsViewModel.DegreeOfParallelism);
        }
        /// <summary>
        /// Null means no proxy. An empty port converts to 0, and a non-numeric port throws.
        /// </summary>
        private InternetProxy ResolveInternetProxy()
        {
            return settingsViewModel.IsSelectedInternetProxy == false ? null :
                new InternetProxy()
                {
                    Host = settingsViewModel.Host,
                    Port = System.Convert.ToInt32(settingsViewModel.Port),
                    IsAuthRequired = settingsViewModel.IsAuthRequired,
                };
        }
    }
}
