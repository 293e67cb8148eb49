/*
 * Holds one entry of a download notification: its text, the file it refers to, and the commands
 * for opening its folder and previewing it, each raising a property change when set so bound views
 * refresh.
 */
using TORMENEX.GUI.Abstract;
using TORMENEX.VideoDownloader;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.VideoDownloader.WEB;
using System.Windows;
using System.Windows.Input;

namespace TORMENEX.VideoDownloader.ViewModels.Download
{
    public class DownloadBalloonViewModelItem : ViewModel
    {
        private string text;
        private string targetFile;
        /// <summary>
        /// The commands are supplied from outside; this class only stores them.
        /// </summary>
        private ICommand openFolderCommand;
        private ICommand previewCommand;

        public string Text
        {
            get { return text; }
            set { text = value; OnPropertyChanged(); }
        }

        public string TargetFile
        {
            get { return targetFile; }
            set { targetFile = value; OnPropertyChanged(); }
        }

        public ICommand OpenFolderCommand
        {
            get { return openFolderCommand; }
            set { openFolderCommand = value; OnPropertyChanged(); }
        }

        public ICommand PreviewCommand
        {
            get { return previewCommand; }
            set { previewCommand = value; OnPropertyChanged(); }
        }
    }
}
