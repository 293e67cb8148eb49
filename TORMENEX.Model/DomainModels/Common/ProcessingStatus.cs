/*
 * Lists the states VideoFileProcessingData.Status can report for an item.
 */
namespace TORMENEX.Model.DomainModels.Common
{
    public enum ProcessingStatus
    {
        Started,
        Paused,
        Faulted,
        Completed,
        Stopped
    }
}
