/*
 * Progress data typed to VideoFileProcessingData; the description override only defers to the base
 * implementation.
 */
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.Model.DomainModels.ProcessingFileParts
{
    public class ProcessingFileProgressData : ProgressData<VideoFileProcessingData>
	{
        public ProcessingFileProgressData() { }

        public override string GetDescription()
        {
            return base.GetDescription();
        }

    }
}
