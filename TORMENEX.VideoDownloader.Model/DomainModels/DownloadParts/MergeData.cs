/*
 * Describes a merge step in video file processing: the source file paths to combine, plus a JSON
 * string form of that list for storage.
 */
using TORMENEX.Common.Json;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using System;
using System.Collections.Generic;


namespace TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts
{
    /// <summary>
    /// Merge work for SourceFiles; it starts at the Merge stage with speed calculation turned off.
    /// </summary>
    public class MergeData : VideoFileProcessingData
    {
        /// <summary>
        /// The constructor does not set this, so it is null until it is assigned or until
        /// SourceFilesJson is set.
        /// </summary>
        public IList<String> SourceFiles { get; set; }

        public String SourceFilesJson
        {
            get
            {
                return JsonSerializator.Serialize(this.SourceFiles);
            }
            set
            {
                // Null or empty JSON gives a zero-length array rather than null.
                if (String.IsNullOrEmpty(value) == true)
                {
                    this.SourceFiles = new String[0];
                    return;
                }
                this.SourceFiles = JsonSerializator.Deserialize<IList<String>>(value);
            }
        }

        public MergeData()
            : base()
        {
            this.Stage = ProcessingFileStage.Merge;
            this.UseSpeedCalculation = false;
        }
    }
}
