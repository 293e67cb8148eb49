using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    public class YoutubePreviewCommand : BaseYoutubeCommand
    {
        #region Constructors

        #endregion

        #region Methods

        #region Overrides

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Previews the result, or the selected ones, in the site's player, in the browser.
        /// </summary>
        public override void Execute(object parameter)
        {
            foreach (var watchViewModel in SelectedWatchViewModels(parameter))
            {
                youtubeModule.Preview(FindYoutubeWatch(watchViewModel));
            }
        }

        #endregion

        #endregion
    }
}
