/*
 * Holds the state of one download step in video file processing: the page URL, cookies, an
 * optional quality, the resolved media URL and the results of fetched parts. The media URL and the
 * result list each have a JSON string form, so they can be stored as text and restored. The
 * constructor starts the item at the Download stage and creates both objects, so neither starts
 * out null.
 */
using System;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Common.Json;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using System.Collections.Generic;
using TORMENEX.VideoDownloader.WEB.Model.Core;
using TORMENEX.Model.DomainModels.ProcessingFileParts;


namespace TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts
{
    public class DownloadData : VideoFileProcessingData
    {
        public virtual String Cookies { get; set; }

        public virtual String Url { get; set; }

        public virtual VideoQuality? VideoQuality { get; set; }

        public virtual MediaUrl DownloadUrl { get; private set; }

        public virtual String DownloadUrlJson
        {
            get
            {
                return JsonSerializator.Serialize(this.DownloadUrl);
            }
            set
            {
                // A null or empty value gives a fresh MediaUrl, not null, and that new object gets
                // a newly generated ID.
                if (String.IsNullOrEmpty(value) == true)
                {
                    this.DownloadUrl = new MediaUrl();
                    return;
                }
                this.DownloadUrl = JsonSerializator.Deserialize<MediaUrl>(value);
            }
        }

        public List<DownloadedResult> DownloadedResults { get; private set; }

        /// <summary>
        /// JSON form of DownloadedResults for storage, so that a merge waiting across a restart
        /// still finds the downloaded parts; an empty or null value leaves the list empty.
        /// </summary>
        public virtual String DownloadedResultsJson
        {
            get
            {
                return JsonSerializator.Serialize(this.DownloadedResults);
            }
            set
            {
                // Clearing first makes the setter replace the contents rather than append to them,
                // and the list keeps the same instance.
                this.DownloadedResults.Clear();
                if (String.IsNullOrEmpty(value) == false)
                {
                    this.DownloadedResults.AddRange(JsonSerializator.Deserialize<List<DownloadedResult>>(value));
                }
            }
        }



        public DownloadData()
            : base()
        {
            this.Stage = ProcessingFileStage.Download;
            this.DownloadUrl = new MediaUrl();
            this.DownloadedResults = new List<DownloadedResult>();
        }


    }
}
