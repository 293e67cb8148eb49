/*
 * Describes a download request as the user entered it: the source value and how to read it, an
 * optional quality, whether to convert using the attached encoder settings, the target folder, and
 * whether to download later. The constructor creates the encoder settings, and outside code can
 * change that object but cannot replace it.
 */
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.Media.DomainModels.EncodeParts;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using System;


namespace TORMENEX.VideoDownloader.Model.DomainModels
{
    public class DownloadTask : BaseDomainModel
    {

        public String SourceValue { get; set; }
        public DownloadTaskSourceType SourceType { get; set; }
        public VideoQuality? SourceQuality { get; set; }
        public Boolean ShouldConvertToFormat { get; set; }
        public EncoderSettings EncoderSettings { get; private set; }
        public String TargetFolder { get; set; }
        public Boolean ShouldDownloadLater { get; set; }
       
        public DownloadTask()
            : base()
        {
            this.EncoderSettings = new EncoderSettings();
        }


    }
}
