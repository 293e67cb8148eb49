using System.Web;
using Ninject;
using TORMENEX.Common.Tremble;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.VideoDownloader.ViewModels.Youtube;

using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;

using System.Windows;

namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    public class YoutubeDoubleClickCommand : BaseYoutubeCommand
    {
       
        #region Methods

        #region Overrides

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Does with the selected result what the settings name: opens its page in the browser,
        /// downloads it, or plays it in the site's player (its preview).
        /// </summary>
        public override void Execute(object parameter)
        {
            var settings = Connector.Kernel.Get<BusinessLogic>().SettingsModule.Settings;

            if (settings.DoubleClickSearchResultOpenOriginalWebPage)
            {
                foreach (var watchViewModel in SelectedWatchViewModels(parameter))
                    youtubeModule.Browse(FindYoutubeWatch(watchViewModel));
            }
            else if (settings.DoubleClickSearchDownloadVideo)
            {
                this.viewModel.YoutubeDownloadCommand.Execute(parameter);
            }
            else
            {
                foreach (var watchViewModel in SelectedWatchViewModels(parameter))
                    youtubeModule.Preview(FindYoutubeWatch(watchViewModel));
            }
        }

        #endregion

        #endregion
    }
}
