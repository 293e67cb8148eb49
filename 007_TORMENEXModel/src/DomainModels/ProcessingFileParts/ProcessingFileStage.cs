using System.Text;

namespace TORMENEX.Model.DomainModels.ProcessingFileParts
{
    /// <summary>
    /// Pipeline stages, numbered from 1 so the default zero names no stage.
    /// </summary>
    public enum ProcessingFileStage
    {
        Downloading = 1,
        Merging = 2,
        Encoding = 3,
    }
}
