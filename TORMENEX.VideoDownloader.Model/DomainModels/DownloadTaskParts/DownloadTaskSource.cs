/*
 * Pairs a source text with its source type, both fixed at construction. Quality selector support
 * starts as true and can be changed later.
 */
using System;


namespace TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts
{
    public class DownloadTaskSource
    {

        public String SourceText { get; private set; }
        public DownloadTaskSourceType SourceType { get; private set; }
        public Boolean DoesSupportQualitySelector { get; set; }

        public DownloadTaskSource(String sourceText, DownloadTaskSourceType sourceType)
        {
            this.SourceType = sourceType;
            this.SourceText = sourceText;
            this.DoesSupportQualitySelector = true;
        }
    }
}
