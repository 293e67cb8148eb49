/*
 * Names the processing stages with fixed values starting at 1, not 0.
 */
using System.Text;

namespace TORMENEX.Model.DomainModels.ProcessingFileParts
{
    public enum ProcessingFileStage
    {
        Download = 1,
        Merge = 2,
        Encode = 3,
    }
}
