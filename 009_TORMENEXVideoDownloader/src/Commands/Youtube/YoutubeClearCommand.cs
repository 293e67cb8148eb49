using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using TORMENEX.Common.Tremble;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.ViewModels.Youtube;

namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    public class YoutubeClearCommand : BaseYoutubeCommand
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
        /// Clears the results, the module's and the list's, and their pages.
        /// </summary>
        public override void Execute(object parameter)
        {
            youtubeModule.Clear();
            // Materialised with ToList first, because removing from Watches while enumerating the
            // query itself would throw.
            var watchesForDel = viewModel.Watches.OfType<YoutubeWatchViewModel>().ToList();
            foreach (var w in watchesForDel)
            {
                // The cached image is released before the item is dropped, so GC.Collect can
                // reclaim its memory.
                w.ScreenShot = null;
                viewModel.Watches.Remove(w);
            }
            viewModel.Pages.Clear();
            viewModel.DoesSupportPagingForTheSelectedFilters = false;
            GC.Collect();
        }

        #endregion

        #endregion
    }
}
