/*
 * Removes every finished entry from the YouTube list: each watch whose status is Done has its
 * screenshot dropped from the image service's memory, then leaves Model.Watches, and a garbage
 * collection runs once all are gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using TORMENEX.Common.Tremble;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.BLL.Services;
using TORMENEX.VideoDownloader.BLL.Tasks;
using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;
using TORMENEX.VideoDownloader.Common;
using TORMENEX.VideoDownloader.Model.DomainModels.MediaParts;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.ViewModels.Common;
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

        public override void Execute(object parameter)
        {
            // The Done entries are copied into a list first, because removing items from
            // Model.Watches while still enumerating a live query over it would break the
            // enumeration.
            var watchesForDel = Model.Watches.Where(w => w.Status == YoutubeFileStatus.Done).ToList();
            foreach (var w in watchesForDel)
            {
                ImageService.GetInstance().RemoveImageFromMemory(w.ScreenShotLink);
                Model.Watches.Remove(w);
            }
            GC.Collect();
        }

        #endregion

        #endregion
    }
}
