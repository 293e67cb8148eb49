/*
 * Pairs a checked link with the file name its download takes; the properties raise no change
 * notification.
 */
using TORMENEX.GUI.Abstract;
using System;

namespace TORMENEX.VideoDownloader.ViewModels.DownloadTask
{
    public class DownloadTaskUriViewModel
    {
        private Uri uri;
        private string fileName;

        public Uri Uri
        {
            get { return uri; }
            set { uri = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
    }
}
