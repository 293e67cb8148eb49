using System.Collections;
using System.Linq;
using TORMENEX.GUI.Abstract;
using TORMENEX.VideoDownloader.ViewModels.Download;

namespace TORMENEX.VideoDownloader.Commands.Download.Abstract
{
    /// <summary>
    /// A command of the download list, for the whole screen (T is DownloadViewModel) or for one
    /// row (T is ProcessingFileViewModel and ViewModel is that row).
    /// </summary>
    public abstract class DownloadControlCommand<T> : DownloadCommand where T : ViewModel
    {
        private T viewModel;

        public new T ViewModel
        {
            get { return viewModel ?? base.ViewModel as T; }
            set { viewModel = value; }
        }

        /// <summary>
        /// The rows the command works on: its own row, or the rows it was given (the list's
        /// selection).
        /// </summary>
        protected ProcessingFileViewModel[] GetRows(object parameter)
        {
            var rows = ViewModel is ProcessingFileViewModel ? new object[] { ViewModel } : (parameter as IEnumerable ?? new object[0]).Cast<object>();
            return rows.OfType<ProcessingFileViewModel>().ToArray();
        }

        protected string[] GetIDs(object parameter)
        {
            return GetRows(parameter).Select(row => row.ID).ToArray();
        }

        /// <summary>
        /// Stops and deletes the rows' downloads, so none comes back on the next load, and takes
        /// the rows off the list.
        /// </summary>
        protected void RemoveRows(ProcessingFileViewModel[] rows)
        {
            DownloadsModule.Remove(rows.Select(row => row.ID).ToArray());
            foreach (var row in rows)
                DownloadViewModel.Items.Remove(row);
        }

        /// <summary>
        /// The files of the listed downloads whose every stage has finished.
        /// </summary>
        protected string[] GetCompletedFiles()
        {
            return GetIDs(DownloadViewModel.Items).Where(id => DownloadsModule.IsProcessingFileCompleted(id))
                .Select(id => DownloadsModule.FindByIDInDataStorage(id).GetTargetFile()).ToArray();
        }

        /// <summary>
        /// The file the user names to save to; empty when the dialog is cancelled.
        /// </summary>
        protected static string SelectFileToSave(string filter)
        {
            using (var dialog = new System.Windows.Forms.SaveFileDialog { Filter = filter, AddExtension = true })
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.FileName : string.Empty;
        }
    }
}
