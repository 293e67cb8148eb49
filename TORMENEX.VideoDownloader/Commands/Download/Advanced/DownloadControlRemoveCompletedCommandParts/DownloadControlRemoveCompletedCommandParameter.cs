/*
 * Carries the view-model items of completed downloads to the remove-completed command, together
 * with a force-delete flag.
 */
using TORMENEX.GUI.ViewModels;

namespace TORMENEX.VideoDownloader.Commands.Download.Advanced.DownloadControlRemoveCompletedCommandParts
{
    public class DownloadControlRemoveCompletedCommandParameter
    {
        public ViewModelCollectionItem[] CompletedProcessingFileItemIDs { get; private set; }
        public bool ForceDelete { get; set; }

        public DownloadControlRemoveCompletedCommandParameter(ViewModelCollectionItem[] completedProcessingFileItemIDs)
        {
            CompletedProcessingFileItemIDs = completedProcessingFileItemIDs;
            // Force deletion is on by default; callers turn it off by setting the property after
            // construction.
            ForceDelete = true;
        }
    }
}
