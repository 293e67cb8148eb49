/*
 * Models a file moving through ordered processing stages, each held as a VideoFileProcessingData
 * entry, along with its target location, description and metadata. The stage list is the shared
 * state. Its setter keeps StagesCount in step, and the add, update and remove methods either
 * reassign it or edit it in place. The active stage is worked out on demand as the lowest-ordered
 * stage not yet Completed. The completion, start and stop checks and the hash code all build on
 * that choice. The name, folder and description setters also keep lowercased copies.
 */
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TORMENEX.Common;

namespace TORMENEX.Model.DomainModels.ProcessingFileParts
{
    public class ProcessingFile : BaseDomainModelCollectionItem
    {

        /// <summary>
        /// Backing array; the property setter always stores a fresh array with no null entries,
        /// which lets AddOrUpdateProcessingData write into it by index.
        /// </summary>
        private VideoFileProcessingData[] processingDatas;
        public virtual IList<VideoFileProcessingData> ProcessingDatas
        {
            get
            {
                return processingDatas;
            }
            set
            {
                if (value == null)
                {
                    processingDatas = null;
                    StagesCount = 0;
                    return;
                }
                // Null items are dropped before counting, so StagesCount is the number of real
                // entries; e.g. [a, null, b] stores two entries and gives 2.
                processingDatas = value.Where(p => p != null).ToArray();                
                StagesCount = processingDatas.Length;
            }            
        }
        

        private string targetFileFolder;
        /// <summary>
        /// name of target folder
        /// Converted file can be in different path in one of processing stages, but by default process stores it here
        /// </summary>
        public virtual string TargetFileFolder 
        {
            get 
            {
                return targetFileFolder;
            }
            set 
            {
                targetFileFolder = value;
                // The lowercased mirror is refreshed on every set; null stays null.
                TargetFileFolderLC = value != null ? value.ToLower() : value;
            }
        }
        public virtual string TargetFileFolderLC { get; set; }

        /// <summary>
        /// Текущая стадия процесса.
        /// </summary>
        public ProcessingFileStage ActiveStage { 
            get {
                // Throws when there are no processing entries, through GetActiveProcessingData.
                return GetActiveProcessingData().Stage;
            } 
        }

        public int StagesCount
        {
            get;
            private set;
        }

                
        
        /// <summary>
        /// Описание
        /// </summary>
        public override string Description  
        {
            get 
            {
                return base.Description;
            }
            set 
            {
                base.Description = value;
                DescriptionLC = value != null ? value.ToLower() : value;
            }
        }
        
        public virtual string DescriptionLC{ get; set; }    

        /// <summary>
        /// Название конечного файла
        /// </summary>
        private string targetFileName;
        
        public virtual string TargetFileName 
        {
            get 
            {
                return targetFileName;
            }
            set 
            {
                targetFileName = value;
                TargetFileNameLC = value != null ? value.ToLower() : value;
            }
        }
        public virtual string TargetFileNameLC { get; set; }
        
        public virtual DateTime CreatedDateUTC { get; set; }

        public virtual VideoScreenShot ScreenShot { get; set; }

        public virtual TimeSpan? FileDuration { get; set; }

        public virtual bool ShouldStartImmediately { get; set; }
        
        /// <summary>
        /// Chains with a null array, so a new instance has no stages and StagesCount 0.
        /// </summary>
        public ProcessingFile(): this(null as VideoFileProcessingData[])
        {

        }
        public ProcessingFile(params VideoFileProcessingData[] stages)
        {              
            ProcessingDatas = stages;             
            // Creation time is the local current time converted to UTC.
            CreatedDateUTC = DateTime.Now.ToUniversalTime();
        }

        public string GetTargetFile()
        {
            // Only the name is checked here; a null TargetFileFolder makes Path.Combine throw
            // instead.
            if (string.IsNullOrEmpty(TargetFileName))
            {
                throw new Exception("target file name is empty");
            }

            return Path.Combine(TargetFileFolder, TargetFileName);
        }

        public VideoFileProcessingData GetActiveProcessingData()
        {
            // Picks the lowest stage that is not Completed; e.g. stage 1 Completed and stage 3
            // Started gives stage 3.
            VideoFileProcessingData processingData = this.ProcessingDatas
                .OrderBy(pd => pd.Stage)
                .Where(st => st.Status != ProcessingStatus.Completed || st.Status == null)
                .FirstOrDefault();

            // Every entry is Completed, so the highest stage is taken instead, which lets
            // IsCompleted see a finished last stage.
            if (processingData == null)
            {
                processingData = this.ProcessingDatas
                    .OrderBy(pd => pd.Stage)
                    .LastOrDefault();
            }

            if (processingData == null)
            {
                throw new Exception(String.Format("Processing file '{0}' does not contain processing data", this));
            }

            return processingData;
        }

        public T GetProcessingDataByStage<T>(ProcessingFileStage stage)
            where T : VideoFileProcessingData
        {
            // First entry of that stage, or null when there is none or it is not of type T,
            // because of the as cast.
            return this.ProcessingDatas.Where(pd => pd.Stage == stage).FirstOrDefault() as T;
        }

        public void AddOrUpdateProcessingData(VideoFileProcessingData data)
        {
            if (data == null)
            {
                return;
            }

            // An entry matches when both IDs are non-empty and equal, or when its stage is the
            // same; the first match in list order wins.
            VideoFileProcessingData curPD = this.ProcessingDatas
                .Where(st =>
                    (!ObjectID.IsEmpty(st.ID)
                        && !ObjectID.IsEmpty(data.ID)
                        && st.ID == data.ID)
                        || st.Stage == data.Stage
                ).FirstOrDefault();

            if (curPD != null)
            {
                int index = this.ProcessingDatas.IndexOf(curPD);
                // In-place replacement keeps the length, so StagesCount needs no update.
                this.ProcessingDatas[index] = data;

                return;
            } 

            // Reassigning through the setter makes StagesCount grow; Union also skips data if the
            // list already holds an equal item.
            this.ProcessingDatas = this.ProcessingDatas
                .Union(new VideoFileProcessingData[] { data }).ToArray();

        }

        public void RemoveProcessingData(ProcessingFileStage stage)
        {
            // Drops every entry of that stage and recounts through the setter.
            this.ProcessingDatas = this.ProcessingDatas
                .Where(pd => pd.Stage != stage)
                .ToArray();
        }

        public bool IsCompleted()
        {
            // The last stage must be active and Completed; stages need not be numbered 1 to
            // StagesCount (download and encode are 1 and 3).
            return this.ActiveStage == this.ProcessingDatas.Max(pd => pd.Stage) && GetActiveProcessingData().Status == ProcessingStatus.Completed;
        }

        public void Reset()
        {
            for (int i = 0; i < this.ProcessingDatas.Count; i++)
            {
                this.ProcessingDatas[i].Reset();
            }            
        }

        public bool CanStart()
        {
            // Starting is refused once the file is completed, or while its active stage is already
            // Started.
            return !IsCompleted() && GetActiveProcessingData().Status != ProcessingStatus.Started;
        }

        public bool CanStop()
        {
            return GetActiveProcessingData().Status == ProcessingStatus.Started;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            // The empty check comes first because GetActiveProcessingData throws when there is
            // nothing to pick.
            var activePData = this.ProcessingDatas == null || this.ProcessingDatas.Count == 0 ? null : this.GetActiveProcessingData();

            if (activePData == null)
            {
                return hash;
            }

            var pDataHash = activePData == null ? -1 : activePData.GetHashCode();
            // The base hash is XORed with the active entry's hash, so the result depends on which
            // entry is active.
            return hash ^ pDataHash;
        }

    }
}
