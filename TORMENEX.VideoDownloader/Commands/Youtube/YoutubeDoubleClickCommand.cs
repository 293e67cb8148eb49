/*
 * On a double click, hands a new watch view model with an empty title to the model's
 * AddProcessingWatchCommand, so whatever that command does with a new entry happens here too; this
 * command is always executable.
 */
using System.Web;
using TORMENEX.Common.Tremble;
using TORMENEX.GUI.TormenexControls;
using TORMENEX.GUI.Wpf.UserControls.VideoDownloader;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.BLL.Tasks;
using TORMENEX.VideoDownloader.BLL.Tasks.Youtube;
using TORMENEX.VideoDownloader.Common;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.VideoDownloader.Model.DomainModels.MediaParts;
using TORMENEX.VideoDownloader.ViewModels.Youtube;

using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;
using TORMENEX.VideoDownloader.BLL.Services;
using TORMENEX.VideoDownloader.Model;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;

using System.Windows;

namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    public class YoutubeDoubleClickCommand : BaseYoutubeWatchControlCommand
    {
       
        #region Methods

        #region Overrides

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // The parameter given to Execute is ignored; the entry passed on carries only an empty
            // title and no URL.
            this.Model.AddProcessingWatchCommand.Execute(new YoutubeWatchViewModel() {Title = ""});
        }

        #endregion

        #endregion
    }
}
