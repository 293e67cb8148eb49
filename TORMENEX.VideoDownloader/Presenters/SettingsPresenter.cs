/*
 * Links the settings view model to its commands and writes its text fields back into the stored
 * settings. Init takes the view model from the kernel and sets its commands before loading it.
 * SaveIfNeed turns the parallelism and proxy texts into values, puts them into the settings
 * module's settings, saves, and loads again. Both paths share the view model field, which the two
 * resolve helpers read.
 */
using Ninject;
using TORMENEX.GUI.Helpers;
using TORMENEX.GUI;
using TORMENEX.GUI.Abstract;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Commands.Settings;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.VideoDownloader.Presenters
{
    public class SettingsPresenter : BasePresenter
    {
        /// <summary>
        /// Null until Init or the first SaveIfNeed call sets it; CreateView and the resolve helpers
        /// read it.
        /// </summary>
        private SettingsViewModel settingsViewModel = null;

        public SettingsPresenter(BusinessLogic businessLogic, IViewsFactory viewsFactory)
            : base(businessLogic, viewsFactory)
        {
        }

        /// <summary>
        /// Gives the settings view model its commands and loads the stored settings into it; the
        /// preset dialog's presenter gets ready too.
        /// </summary>
        public void Init()
        {
            settingsViewModel = kernel.Get<SettingsViewModel>();
            settingsViewModel.OKCommand = new SaveSettingsCommand();
            settingsViewModel.CancelCommand = new LoadSettingsCommand();
            settingsViewModel.TestInternetConnectionCommand = new TestInternetConnectionCommand();
            // Adding and editing each get their own instance of the same command type.
            settingsViewModel.AddPresetCommand = new EditOrAddPresetCommand();
            settingsViewModel.EditPresetCommand = new EditOrAddPresetCommand();
            settingsViewModel.DeletePresetCommand = new DeletePresetCommand();
            settingsViewModel.DefaultPresetCommand = new DefaultPresetCommand();
            settingsViewModel.MoveUpPresetCommand = new MoveUpPresetCommand();
            settingsViewModel.MoveDownPresetCommand = new MoveDownPresetCommand();
            settingsViewModel.ResetPresetCommand = new ResetPresetCommand();
            settingsViewModel.ResetAllPresetCommand = new ResetAllPresetCommand();
            kernel.Get<SettingsMediaPresetPresenter>().Init();

            // Cancel is the load command, and it runs only after every command has been set.
            settingsViewModel.CancelCommand.Execute(null);
        }

        /// <summary>
        /// The view of the Settings tab.
        /// </summary>
        public IView CreateView()
        {
            return CreateView("Settings", settingsViewModel);
        }

        /// <summary>
        /// Before Init, the first call only fetches the view model and saves nothing. Later calls
        /// store the number of downloads and the proxy that the view model holds, and then
        /// rebuild the view model from what was saved.
        /// </summary>
        public void SaveIfNeed()
        {
            // Once this first call sets the field, the next call saves even if Init never ran.
            if (settingsViewModel == null)
            {
                settingsViewModel = kernel.Get<SettingsViewModel>();
                return;
            }

            // Both values are resolved before any setting changes, so text that fails to parse
            // throws with the settings unchanged.
            var newDegreeOfParallelism = ResolveDegreeOfParallelism();
            var newInternetProxy = ResolveInternetProxy();

            var settings = settingsModule.Settings;
            settings.MaximumNumberOfSimultaneousDownloads = newDegreeOfParallelism;
            // The two connection flags are always opposite: manual when a proxy was resolved,
            // direct otherwise.
            settings.ManualProxyConfiguration = newInternetProxy != null;
            settings.DirectInternetConnection = newInternetProxy == null;
            // Without a proxy, the stored server, port, user and password keep their old values.
            if (newInternetProxy != null)
            {
                settings.ProxyServer = newInternetProxy.Server;
                settings.ProxyPort = newInternetProxy.Port;
                settings.ProxyUser = newInternetProxy.UserName;
                settings.ProxyPassword = newInternetProxy.Password;
            }

            settingsModule.Save();
            // A new load command is used, not the view model's CancelCommand, which only Init
            // sets.
            new LoadSettingsCommand().Execute(null);
        }


        private int ResolveDegreeOfParallelism()
        {
            int degreeOfParallelism;
            // "4" gives 4, and the localized Auto text gives 0; other text reaches
            // Convert.ToInt32, where null gives 0.
            if (int.TryParse(settingsViewModel.MaximumNumberOfSimultaneousDownloads, out degreeOfParallelism))
                return degreeOfParallelism;
            return settingsViewModel.MaximumNumberOfSimultaneousDownloads == Localizator.GetInstance()["Auto"] ? 0 :
                System.Convert.ToInt32(settingsViewModel.MaximumNumberOfSimultaneousDownloads);
        }
        private InternetProxy ResolveInternetProxy()
        {
            // Null when manual configuration is off; otherwise the port text is converted, with
            // "8080" giving 8080.
            return settingsViewModel.ManualProxyConfiguration == false ? null :
                new InternetProxy(settingsViewModel.ProxyServer, System.Convert.ToInt32(settingsViewModel.ProxyPort),
                    settingsViewModel.ProxyUser, settingsViewModel.ProxyPassword);
        }
    }
}
